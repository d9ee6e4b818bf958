using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Forwards UI drag events to the enemy set in EnemyControl.Start. An enemy must be registered
/// before a drag starts.
/// </summary>
public class EnemyDragScript : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler 
{
    public static EnemyControl enemy;

    public void OnBeginDrag(PointerEventData eventData)
    {
        enemy.DrawBowMultiplayer(eventData.position);
    }

    public void OnDrag(PointerEventData eventData)
    {
        enemy.AimBowMultiplayer(eventData.position);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        enemy.ReleaseBowMultiplayer();
    }
}
