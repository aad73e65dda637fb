/*
 * Holds a grid cell as xCoord, the row index, and yCoord, the column index; DoubleTrouble reads
 * and updates it on every move and reset.
 */
using UnityEngine;

public class SuriCoordonates : MonoBehaviour
{
    public int xCoord;
    public int yCoord;
}
