/*
 * Singleton holding the fixed numbers one to ten, served as strings together with the list length.
 */
using UnityEngine;

public class ListBank : MonoBehaviour
{
    public static ListBank Instance;

    private int[] contents = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };

    void Awake()
    {
        Instance = this;
    }

    public string getListContent(int index)
    {
        // Any index outside 0 to 9 throws.
        return contents[index].ToString();
    }

    public int getListLength()
    {
        return contents.Length;
    }
}
