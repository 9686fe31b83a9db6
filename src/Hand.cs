using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The skewer: keeps the frozen pieces as children of the bottom hand, so they move with it.
/// </summary>
public class Hand : MonoBehaviour
{
    public BottomHand bottomHand;
    public List<PiecesController> pieces = new List<PiecesController>();

    public void AddPiecesToHand(PiecesController piece)
    {
        pieces.Add(piece);
        piece.transform.SetParent(bottomHand.transform);
    }
}
