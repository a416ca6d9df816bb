/*
 * Every 0.2 seconds, shows each listed effect whose position MobaCamera.Ins reports as inside its
 * visible rect and hides the others; null entries are skipped.
 */
using System.Collections;
using UnityEngine;

public class SceneEffects : MonoBehaviour
{
    public Transform[] effects;

    IEnumerator Start()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.2f);
            foreach (var effect in effects)
            {
                if (effect == null) continue;

                effect.gameObject.SetActive(MobaCamera.Ins.IsInVisibleRect(effect.position));
            }
        }
    }
}
