/*
 * Instantiates the service prefabs listed for the running platform, as children of this object,
 * when it wakes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ServiceLoader : MonoBehaviour
{
    public List<GameObject> StandaloneServices;
    public List<GameObject> PS4Services;
    public List<GameObject> PS3Services;
    public List<GameObject> WiiUServices;
    public List<GameObject> XboxOneServices;

    void Awake()
    {
        // Standalone, PS3, PS4 and XBox each return after starting their own list; any other
        // platform falls through to the WiiU list.
        switch (PlatformController.GetCurrentPlatform())
        {
            case CustomRuntimePlatforms.Standalone: StartServicesFromList(StandaloneServices); return;
            case CustomRuntimePlatforms.PS3: StartServicesFromList(PS3Services); return;
            case CustomRuntimePlatforms.PS4: StartServicesFromList(PS4Services); return;
            case CustomRuntimePlatforms.XBox: StartServicesFromList(XboxOneServices); return;
        }
        Debug.Log("in UNITY_CAFE");
        StartServicesFromList(WiiUServices);
    }


    void StartServicesFromList(List<GameObject> servicesList)
    {
        foreach (GameObject service in servicesList)
        {
            InstantiateService(service);
        }
    }

    void InstantiateService(GameObject service)
    {
        GameObject serviceGO = Instantiate(service, Vector3.zero, Quaternion.identity) as GameObject;
        // Parenting keeps each service under this object, so destroying this object also destroys
        // the services.
        serviceGO.transform.parent = transform;

    }

}
