/*
 * Trigger volume that reports a Ball-tagged collider entering or leaving to the
 * AreaCheckerController two levels up its hierarchy.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class AreaChecker : MonoBehaviour {
    public AreaCheckerController.AreaCheckerType colliderType;
    private AreaCheckerController areaCheckerHandler;

    private void Awake() {
        // The controller must sit on this object's grandparent; the lookup happens once, in Awake.
        areaCheckerHandler = transform.parent.transform.parent.GetComponent(typeof(AreaCheckerController)) as AreaCheckerController;
    }

    private void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Ball")) {
            areaCheckerHandler.SetIsInside(true);
        }
    }

    private void OnTriggerExit(Collider other) {
        if (other.CompareTag("Ball")) {
            areaCheckerHandler.SetIsInside(false);
        }
    }
}
