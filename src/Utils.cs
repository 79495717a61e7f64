/*
 * Reports whether the device has a network route, counting both carrier data and local network as
 * online, and logs the result. It checks reachability only, not whether any server answers.
 */
using UnityEngine;

public class Utils
{
    public static bool isOnline()
    {
        bool result;

        switch (Application.internetReachability)
        {
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                result = true;
                break;
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                result = true;
                break;
            default:
                result = false;
                break;
        }

        Debug.Log("Online: " + result);

        return result;
    }
}
