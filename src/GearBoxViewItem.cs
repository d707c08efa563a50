/*
 * Shows an amount and a board model inside the UI. UpdateBoard instantiates the board's prefab
 * under boardPivot for skateboards and under scooterPivot for any other class, and puts it on this
 * item's layer. CleanUp removes one such model.
 */
using UnityEngine;

public class GearBoxViewItem : MonoBehaviour
{
    public UILabel amountLabel;
    public UILabel nameLabel;

    public Transform boardPivot;
    public Transform scooterPivot;
    public Transform rotationPivot;

    public void UpdateUI(int amount)
    {
        if (amountLabel != null)
            amountLabel.text = Language.FormatNumber(amount);
    }

    public void UpdateBoard(Board board)
    {
        // A null board leaves both the name label and the pivots unchanged.
        if (board == null)
            return; 

        if (nameLabel != null)
            nameLabel.text = board.Definition.Name;

        GameObject boardMesh = (GameObject) Instantiate(board.Definition.prefab);
        boardMesh.transform.parent = board.Definition.boardClass == BoardDefinition.BoardClass.Skateboard ? boardPivot : scooterPivot;
        boardMesh.transform.localPosition = Vector3.zero;
        boardMesh.transform.localRotation = Quaternion.identity;
        boardMesh.transform.localScale = Vector3.one;

        NGUITools.SetLayer(boardMesh, gameObject.layer);
    }

    /// <summary>
    /// Destroys only the first child of boardPivot, or, if boardPivot has no children, the first
    /// child of scooterPivot. At most one model goes per call.
    /// </summary>
    public void CleanUp()
    {
        // There is a way to check if costume has already been removed, but lets keep things simple.
        if (boardPivot != null && boardPivot.childCount > 0)
            Destroy(boardPivot.GetChild(0).gameObject);
        
        else if (scooterPivot != null && scooterPivot.childCount > 0)
            Destroy(scooterPivot.GetChild(0).gameObject);
    }
}
