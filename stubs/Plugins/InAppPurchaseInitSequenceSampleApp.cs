// Stand-in for InAppPurchaseInitSequenceSampleApp (in-app purchase plug-in's ready-made start-up component, origin unknown), which
// AppModuleScript adds by class name. Its job is connecting to the platform store, which does not exist here; it holds nothing.
using UnityEngine;

public class InAppPurchaseInitSequenceSampleApp : MonoBehaviour
{
}
