/*
 * Marks this RectTransform and every active child for a layout rebuild once, in the first
 * LateUpdate after Start, so nested layout groups are recalculated after their content is in
 * place; GetComponentsInChildren also returns this object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Rebuilder : MonoBehaviour 
{
    private bool isNeedUpdate;

    void Start () 
    {
        isNeedUpdate = true;
    }

    void LateUpdate () 
    {
        if (isNeedUpdate)
        {
            
            isNeedUpdate = false;
            LayoutRebuilder.MarkLayoutForRebuild(this.transform as RectTransform);
            foreach(Transform rect in GetComponentsInChildren<Transform>())
            {
                LayoutRebuilder.MarkLayoutForRebuild(rect as RectTransform);
            }
        }
    }

    IEnumerator updateLayout()
    {
        yield return new WaitForSeconds(.1f);
        LayoutRebuilder.MarkLayoutForRebuild(this.transform as RectTransform);
    }
}
