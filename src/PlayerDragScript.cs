/*
 * Forwards UI drag events to the PlayerControl that registered itself here in multiplayer Start:
 * starting a drag draws, moving aims, ending releases the bow. player must be set before any drag
 * arrives.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class PlayerDragScript : MonoBehaviour , IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public static PlayerControl player;
	public void OnBeginDrag(PointerEventData eventData)
    {
        player.DrawBowMultiplayer(eventData.position);
    }

    public void OnDrag(PointerEventData eventData)
    {
        player.AimBowMultiplayer(eventData.position);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        player.ReleaseBowMultiplayer();
    }
}
