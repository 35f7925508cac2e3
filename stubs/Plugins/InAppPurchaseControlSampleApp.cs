// Stand-in for InAppPurchaseControlSampleApp (in-app purchase plug-in's ready-made control component, origin unknown), which
// AppModuleScript adds by class name: the plug-in's InAppPurchaseControl as the app uses it.
public class InAppPurchaseControlSampleApp : InAppPurchaseControl
{
}
