/*
 * Turns the fork's collisions into events for pallets entering and leaving, damaged loads and
 * stop-movement requests. A collider carrying PalletController becomes the current pallet, and
 * this class hooks that pallet's ground/furniture callbacks. Other tagged contacts go into
 * colliderList, so their exit can send a zero-normal stop. Stop requests for new contacts are
 * raised two physics steps late by a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using VehicleDynamics;
using UnityEngine.SceneManagement;

public class ForkPalletController : MonoBehaviour
{
    public event System.Action<GameObject> OnPalletIn;
    public event System.Action OnPalletOut;
    public event System.Action<GameObject, Vector3> OnStopMovement;

    public event System.Action OnDamagedLoad;

    [Inject] private IVehicleService vehicleService;

    /// <summary>
    /// CheckMultiTagGO adds one entry per qualifying contact event, and each later exit of that
    /// object removes one entry.
    /// </summary>
    private List<GameObject> colliderList = new List<GameObject>();

    private PalletController currentPalletController;

    private void OnCollisionExit(Collision collision)
    {
        // Exit searches the parent chain for PalletController, while OnCollisionEnter checks only
        // the hit collider's own object.
        PalletController pallet = collision.gameObject.GetComponentInParent<PalletController>();
        if (pallet != null)
        {
            OnPalletOut?.Invoke();
            
            if (pallet == currentPalletController)
            {
                // Only the no-hit handler is detached here; the hit handler stays until it fires
                // or the next pallet entry re-subscribes it.
                currentPalletController.OnPalletNoHitOnGroundOrFurniture -= HandleOnPalletNoHitOnGroundOrFurniture;
            }
        }
        else if (colliderList.Contains(collision.gameObject))
        {
            OnStopMovement?.Invoke(collision.gameObject, Vector3.zero);
            colliderList.Remove(collision.gameObject);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        Debug.Log($"Colision {collision.gameObject.name}");           
        Vector3 collisionNormal = Vector3.zero;

        PalletController palletController = collision.collider.GetComponent<PalletController>();

        if (palletController != null)
        {
            currentPalletController = palletController;
            OnPalletIn?.Invoke(currentPalletController.gameObject);

            // Removed first, so repeated entries keep a single subscription each.
            currentPalletController.OnPalletHitOnGroundOrFurniture -= HandleOnPalletHitOnGroundOrFurniture;
            currentPalletController.OnPalletHitOnGroundOrFurniture += HandleOnPalletHitOnGroundOrFurniture;
            currentPalletController.OnPalletNoHitOnGroundOrFurniture -= HandleOnPalletNoHitOnGroundOrFurniture;
            currentPalletController.OnPalletNoHitOnGroundOrFurniture += HandleOnPalletNoHitOnGroundOrFurniture;

            return;
        }

        if (CheckMultiTagGO(collision, ref collisionNormal))
        {
            OnDamagedLoad?.Invoke();
        }

        // collisionNormal is set whenever a Furniture, Ground, Box or Can object has a contact, so
        // the delayed stop is scheduled even when the damage event was not raised.
        if (collisionNormal != Vector3.zero)
        {
            StartCoroutine(DelayedStopMovement(collision));
        }
    }

    private void HandleOnPalletNoHitOnGroundOrFurniture(Collision collision)
    {
        OnStopMovement?.Invoke(collision.gameObject, Vector3.zero);
    }

    private void HandleOnPalletHitOnGroundOrFurniture(Collision collision)
    {
        // The handler detaches itself, so OnDamagedLoad fires once per pallet entry until
        // OnCollisionEnter subscribes it again.
        if (ObjectUtil.IsNotNull(currentPalletController) && currentPalletController.OnPalletHitOnGroundOrFurniture != null)
        {
            currentPalletController.OnPalletHitOnGroundOrFurniture -= HandleOnPalletHitOnGroundOrFurniture;
        }

        OnDamagedLoad?.Invoke();
    }

    private IEnumerator DelayedStopMovement(Collision collision)
    {
        yield return new WaitForFixedUpdate();
        yield return new WaitForFixedUpdate();
        
        // Reports the normal of the first contact after two FixedUpdate steps have passed.
        OnStopMovement?.Invoke(collision.gameObject, collision.contacts[0].normal);
    }

    private bool CheckMultiTagGO(Collision collision, ref Vector3 collisionNormal)
    {
        bool CollisionWithDamagedLoad = false;
        bool VehicleIsFork = false;

        MultiTag goMultiTag = collision.gameObject.GetComponent<MultiTag>();
        if(goMultiTag == null && collision.transform.parent != null)
        {
            goMultiTag = collision.transform.parent.GetComponent<MultiTag>();
        }

        // True whenever the parent has any MultiTag, whatever its tags, even when goMultiTag came
        // from the object itself.
        if (collision.transform.parent != null && collision.transform.parent.GetComponent<MultiTag>() != null)
        {
            VehicleIsFork = true;
        }


        if (goMultiTag != null)
        {
            if (MultiTagUtils.HasTag(goMultiTag.gameObject, Tags.Furniture) || MultiTagUtils.HasTag(goMultiTag.gameObject, Tags.Ground) || MultiTagUtils.HasTag(goMultiTag.gameObject, Tags.Box) || MultiTagUtils.HasTag(goMultiTag.gameObject, Tags.Can))
            {
                // The increment clause sets the flag true after the first pass, so the body runs
                // at most once: only contacts[0]'s normal is kept and the object is listed once.
                // With no contacts the flag stays false.
                for (int i = 0; i < collision.contacts.Length && !CollisionWithDamagedLoad; CollisionWithDamagedLoad = true, i++)
                {
                    ContactPoint contactPoint = collision.contacts[i];
                    collisionNormal = contactPoint.normal.normalized;
                    colliderList.Add(collision.gameObject);
                }
            }
        }
        // Example: a Ground-tagged object under a MultiTag parent returns true; without a tagged
        // parent it returns false, yet collisionNormal is still set.
        return CollisionWithDamagedLoad && VehicleIsFork;
    }
}
