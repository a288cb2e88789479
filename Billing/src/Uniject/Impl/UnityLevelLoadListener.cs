using UnityEngine;
using Billing;

namespace Uniject.Impl {
    /// <summary>
    /// The scheduler component on the plug-in's host object.
    /// </summary>
    public class UnityLevelLoadListener : MonoBehaviour, IScheduler {
    }
}
