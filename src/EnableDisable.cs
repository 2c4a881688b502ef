/*
 * Turns off all child renderers and the collider half a second after the object leaves view, if it
 * is still unseen then, and turns them back on as soon as it is seen.
 */
using UnityEngine;
using System.Collections;

public class EnableDisable : MonoBehaviour
{
    private bool isVisible = true;

    void Start ()
    {
	
	}

    void OnBecameVisible()
    {
        ChangeVisibility(true);
    }
    void OnBecameInvisible()
    {
        StartCoroutine(ConfirmChangeVisibility());
    }

    IEnumerator ConfirmChangeVisibility()
    {
        yield return new WaitForSeconds(0.5f);
        if (renderer.isVisible == false)
        {
            ChangeVisibility(false);
        }
    }

    void ChangeVisibility(bool visible)
    {
        if (isVisible != visible)
        {
            isVisible = visible;
            Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
            foreach (Renderer rend in renderers)
            {
                rend.enabled = visible;
            }
            collider.enabled = visible;
        }
        // The object's own renderer is re-enabled on every call, so Unity keeps sending it
        // OnBecameVisible and OnBecameInvisible.
        renderer.enabled = true;
    }
}
