// Stand-in for StoreKitGUIManager, the GUI component of an in-app store plug-in that the scripts use
// (compiled into the game as the engine compiles a Plugins folder). AAStoreInterfaceScript only holds
// one as a field and nothing calls it, so nothing can be bought: the type alone.
using UnityEngine;

public class StoreKitGUIManager : MonoBehaviour
{
}
