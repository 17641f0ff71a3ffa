/*
 * On start, spawns a random number of bubble prefab copies as children, each placed at this
 * object's local origin.
 */
using UnityEngine;
using abstractsyntaxtree;

public class BubbleCreatorScript : MonoBehaviour
{
    GameObject bubblePrefab;

    private void Start()
    {
        Vector3 pos0 = new Vector3(0, 0, 0);
        bubblePrefab = Resources.Load("Themes/Subsea/Bubble") as GameObject;
        GameObject newBubble;
        // Truncating Random.value*5 gives 0 to 4, so n usually lands from 8 to 12.
        int n = (int)(Random.value * 5) - 2 + 10;
        for (int i = 0; i < n; i++) {
            newBubble = Instantiate(bubblePrefab, pos0, Quaternion.identity) as GameObject;
            newBubble.transform.parent = this.gameObject.transform;
            newBubble.transform.localPosition = pos0;
        }
    }
}
