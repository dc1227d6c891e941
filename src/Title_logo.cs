/*
 * Queues a looping "still" animation on the logo skeleton's track 0.
 */
using UnityEngine;
using Spine.Unity;

public class Title_logo : MonoBehaviour
{
    public SkeletonGraphic sk_graphic;

    void Awake()
    {
        sk_graphic.AnimationState.AddAnimation(0, "still", true, 0);
    }
}
