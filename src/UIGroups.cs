/*
 * Shows or hides two arrays of objects, set in the inspector, as groups. Each getter reports its
 * group by the first object's active flag, and gives false for an empty array.
 */
using UnityEngine;

/// <summary>
/// AR界面的两组UI：group1 为工具按钮，group2 为录像时隐藏的其余界面
/// </summary>
public class UIGroups : MonoBehaviour
{
    public static UIGroups Instance;
    public GameObject[] group1Objects;
    public GameObject[] group2Objects;

    void Awake()
    {
        // The last instance to wake becomes Instance.
        Instance = this;
    }

    public bool group1
    {
        get { return group1Objects.Length > 0 && group1Objects[0].activeSelf; }
        set { SetGroup(group1Objects, value); }
    }

    public bool group2
    {
        get { return group2Objects.Length > 0 && group2Objects[0].activeSelf; }
        set { SetGroup(group2Objects, value); }
    }

    void SetGroup(GameObject[] objs, bool show)
    {
        foreach (GameObject item in objs)
        {
            item.SetActive(show);
        }
    }
}
