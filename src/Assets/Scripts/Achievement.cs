/*
 * Builds the achievement list UI: CheckAchievement destroys earlier rows tagged Achievements and
 * spawns one prefab row per entry. Balloon, Bird and GameManager raise the counters directly. This
 * class turns those counters into label text, a fill bar and a done icon, clamping finished
 * entries along the way.
 */
using UnityEngine;
using UnityEngine.UI;

public class Achievement : MonoBehaviour
{
    public Achievements[] achievements;
    [SerializeField] private GameObject achieveButton;

    public void CheckAchievement()
    {
        GameObject[] gObjects = GameObject.FindGameObjectsWithTag("Achievements");
        for (int i = 0; i < gObjects.Length; i++)
        {
            Destroy(gObjects[i]);
        }
        for(int i = 0; i < achievements.Length; i++)
        {
            AddAchievement(i);
        }
    }

    private void AddAchievement(int index)
    {
        // Each row is placed under the object tagged Content, in array order.
        GameObject achi = Instantiate(achieveButton, GameObject.FindGameObjectWithTag("Content").transform);
        achi.GetComponentInChildren<Text>().text = achievements[index].text.ToString();

        // The new row's slider and label are found by tag and then untagged, so the next row's
        // lookup can't return an earlier row's objects.
        GameObject hand = GameObject.FindGameObjectWithTag("AchievementSlider");
        hand.GetComponent<Image>().fillAmount = (float)achievements[index].done / achievements[index].toDo;
        hand.tag = "Untagged";
        hand = GameObject.FindGameObjectWithTag("Achieve");
        hand.GetComponentInChildren<Text>().text = achievements[index].done.ToString() + "/ \n" + achievements[index].toDo.ToString();
        
        if(achievements[index].done >= achievements[index].toDo)
        {
            achievements[index].done = achievements[index].toDo;
            achievements[index].achievementDone = true;
        }

        if (achievements[index].achievementDone)
        {
            achievements[index].done = achievements[index].toDo;
            hand.transform.Find("Check").GetComponent<RectTransform>().localScale = Vector3.one;
            hand.transform.Find("To Do").GetComponent<RectTransform>().localScale = Vector3.zero;
        }
        hand.tag = "Untagged";
    }
}

[System.Serializable]
public class Achievements
{
    [TextArea]
    public string text;
    public int toDo;
    public int done;
    [Tooltip("1 == Balloons \n2 == Birds \n3 == Score in a round \n4 == Score \n")]
    public int index;
    public bool achievementDone;
}
