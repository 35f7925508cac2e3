using UnityEngine;

/// <summary>
/// Card detail panel of the menu scene ("MenuCardDetail"); MenuController hides it at start and
/// MenuSelBaseCard keeps a reference to it.
/// </summary>
public class MenuCardDetail : MenuBase {
}
