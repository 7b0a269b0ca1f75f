/*
 * After startScaleDown, each Update takes 0.05 off the uniform scale, clamped at 1, and stops
 * there. For example, 1.5 returns to 1 in about ten frames, and a scale under 1 jumps straight to
 * 1.
 */
using UnityEngine;
using System;

public class PlayerControlScript : MonoBehaviour
{
    private const float ScaleDownStep = 0.05f;

    public int counterBullet = 0;
    private bool isScalingDown = false;

    public void startScaleDown()
    {
        isScalingDown = true;
    }

    void Update()
    {
        if (!isScalingDown)
            return;
        float scale = Math.Max(1f, transform.localScale.x - ScaleDownStep);
        transform.localScale = new Vector3(scale, scale, scale);
        isScalingDown = scale > 1f;
    }
}
