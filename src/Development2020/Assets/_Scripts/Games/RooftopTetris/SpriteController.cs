/*
 * Per-sprite cell offset of a shape part from its anchor sprite.
 */
using UnityEngine;

public class SpriteController : MonoBehaviour
{
    public int distanceFromMainspriteX, distanceFromMainspriteY;
}
