/*
 * Reports when the pallet starts or stops touching an object whose nearest MultiTag in its parents
 * is tagged Furniture or Ground. It reports through two public Action fields that
 * ForkPalletController subscribes to and unsubscribes from.
 */
using UnityEngine;

public class PalletController : MonoBehaviour
{
    public System.Action<Collision> OnPalletHitOnGroundOrFurniture;
    public System.Action<Collision> OnPalletNoHitOnGroundOrFurniture;

    private void OnCollisionEnter(Collision collision)
    {
        // With no subscriber the parent lookup is skipped, and the field is never invoked while
        // null.
        if(OnPalletHitOnGroundOrFurniture == null)
        {
            return;
        }

        MultiTag multiTag = collision.gameObject.GetComponentInParent<MultiTag>();
        if (multiTag != null)
        {
            if (MultiTagUtils.HasTag(multiTag.gameObject, Tags.Furniture) || MultiTagUtils.HasTag(multiTag.gameObject, Tags.Ground))
            {
                OnPalletHitOnGroundOrFurniture(collision);
            }
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        if (OnPalletNoHitOnGroundOrFurniture == null)
        {
            return;
        }

        MultiTag multiTag = collision.gameObject.GetComponentInParent<MultiTag>();
        if (multiTag != null)
        {
            if (MultiTagUtils.HasTag(multiTag.gameObject, Tags.Furniture) || MultiTagUtils.HasTag(multiTag.gameObject, Tags.Ground))
            {
                OnPalletNoHitOnGroundOrFurniture(collision);
            }
        }
    }
}
