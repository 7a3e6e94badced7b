/*
 * Creates one crown prefab under this panel for each king and lights a crown by index. SetUp must
 * run before LightUp, because it creates the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CrownShowerPanel : MonoBehaviour
{
    public GameObject crownShowerPrefab;
    List<CrownShower> crownShowers;

    public void SetUp(int numberOfCrowns)
    {
        crownShowers = new List<CrownShower>();
        for(int i = 0; i < numberOfCrowns; i++)
        {
            GameObject crownShowerObject = Instantiate(crownShowerPrefab);
            crownShowerObject.transform.SetParent(transform, false);
            CrownShower cs = crownShowerObject.GetComponent<CrownShower>();
            crownShowers.Add(cs);
        }
    }
    
    public void LightUp(int index)
    {
        // Indices past the last crown are ignored.
        if(index >= crownShowers.Count)
        {
            return;
        }
        crownShowers[index].LightUp();
    }
}
