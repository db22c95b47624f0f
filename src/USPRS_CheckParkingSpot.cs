/*
 * Parks the player's vehicle when it stays inside this trigger for two seconds, then advances the
 * objective through USPRS_GameManager.instance. Park freezes the vehicle by disabling the first
 * controller type it finds, optionally parents it to the manager's dummy truck, and hides its
 * arrow. NewObjective then updates the objective once. A "CharPlayer" entering advances the
 * objective at once.
 */
using UnityEngine;

public class USPRS_CheckParkingSpot : MonoBehaviour
{
    bool OnSpot;
    public bool parkInDummy;
    bool once = true;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag=="Player")
        {
            OnSpot = true;
            // Park checks OnSpot after the delay, so leaving before then cancels parking; each
            // entry queues another call.
            Invoke("Park",2f);
        }

        if (other.gameObject.tag == "CharPlayer")
        {
            USPRS_GameManager.instance.updateOnce = true;
            USPRS_GameManager.instance.updateObjective();
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            OnSpot = false;
        }
    }

    void Park()
    {
        if (OnSpot)
        {
            // Cleared first so the other queued Park calls from repeated entries do nothing.
            OnSpot = false;
            if(USPRS_GameManager.instance.activePlayer.GetComponent<RCC_CarControllerV3>())
            {
                USPRS_GameManager.instance.activePlayer.GetComponent<Rigidbody>().isKinematic = true;
                USPRS_GameManager.instance.activePlayer.GetComponent<RCC_CarControllerV3>().canControl = false;
            }else if (USPRS_GameManager.instance.activePlayer.GetComponent<USPRS_ShipMovement>())
            {
                USPRS_GameManager.instance.activePlayer.GetComponent<USPRS_ShipMovement>().enabled = false;
            }
            else if (USPRS_GameManager.instance.activePlayer.GetComponent<UnityStandardAssets.Vehicles.Aeroplane.AeroplaneController>())
            {
                USPRS_GameManager.instance.activePlayer.GetComponent<UnityStandardAssets.Vehicles.Aeroplane.AeroplaneController>().enabled = false;
                USPRS_GameManager.instance.activePlayer.GetComponent<UnityStandardAssets.Vehicles.Aeroplane.AeroplaneUserControl4Axis>().enabled = false;
            }

            // Only dummy spots count toward parkCount, which NewObjective compares with 2.
            if (parkInDummy)
            {
                USPRS_GameManager.instance.parkCount++;
                USPRS_GameManager.instance.activePlayer.transform.SetParent(USPRS_GameManager.instance.dummyTruck.transform);
                // Uses this spot's world position, and an identity local rotation so the vehicle
                // faces the same way as the truck.
                USPRS_GameManager.instance.activePlayer.transform.position = transform.position;
                USPRS_GameManager.instance.activePlayer.transform.localRotation = Quaternion.identity;
            }
            if (USPRS_GameManager.instance.activePlayer.GetComponent<USPRS_VehicleSoundController>() != null)
            {
                USPRS_GameManager.instance.activePlayer.GetComponent<USPRS_VehicleSoundController>().directionalArrow.SetActive(false);
            }
            Invoke("NewObjective",0.6f);
        }
    }

    void NewObjective()
    {
        // Limits this spot to a single objective update even if Park runs again later.
        if (once)
        {
            once = false;
            if (USPRS_GameManager.instance.parkCount==2)
            {
                // Deactivating the truck also hides the vehicles parented to it.
                USPRS_GameManager.instance.dummyTruck.SetActive(false);
            }
            USPRS_GameManager.instance.updateOnce = true;
            USPRS_GameManager.instance.updateObjective();

        }
    }
}
