using UnityEngine;
using Prime31;
#if UNITY_ANDROID

public class StoreKitManager : AbstractManager
{
}
#endif
