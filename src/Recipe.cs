using UnityEngine;

/// <summary>
/// The spawner's flags: PiecesController sets them when the next piece may spawn.
/// </summary>
public class Recipe : MonoBehaviour
{
    public bool isAllowSpawn;
    public bool isCanSpawn;
}
