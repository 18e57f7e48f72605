// Stand-in for InControl's InputManager and InControlManager: the devices the host attaches (AttachDevice /
// DetachDevice, raising OnDeviceAttached / OnDeviceDetached). Setup (InControlManager.Setup) sets the manager up
// again: like a fresh scan of the controllers, it reports every attached device through OnDeviceAttached.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    public static class InputManager
    {
        private static readonly List<InputDevice> sDevices = new List<InputDevice>();

        public static event Action<InputDevice> OnDeviceAttached;
        public static event Action<InputDevice> OnDeviceDetached;

        public static List<InputDevice> Devices { get { return sDevices; } }

        public static void Setup()
        {
            foreach (InputDevice device in sDevices.ToArray())
            {
                if (OnDeviceAttached != null)
                {
                    OnDeviceAttached(device);
                }
            }
        }

        // Host: plugs a device in (a device already attached is ignored).
        public static void AttachDevice(InputDevice device)
        {
            if (device == null || sDevices.Contains(device))
            {
                return;
            }
            sDevices.Add(device);
            if (OnDeviceAttached != null)
            {
                OnDeviceAttached(device);
            }
        }

        // Host: unplugs a device.
        public static void DetachDevice(InputDevice device)
        {
            if (!sDevices.Remove(device))
            {
                return;
            }
            if (OnDeviceDetached != null)
            {
                OnDeviceDetached(device);
            }
        }

        // Host: forgets every device and listener, for a fresh run.
        public static void Clear()
        {
            sDevices.Clear();
            OnDeviceAttached = null;
            OnDeviceDetached = null;
        }
    }

    public class InControlManager : MonoBehaviour
    {
        public void Setup()
        {
            InputManager.Setup();
        }
    }
}
