/*
 * Contract whose single method receives a world-space RectTransform to act on.
 */
using UnityEngine;

public interface IWorldCanvas
{
    void NormalToCamera(RectTransform worldSpaceRect);
}
