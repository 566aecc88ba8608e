/*
 * Holds inspector references to a store GUI manager and a printout component, with no behavior.
 */
using UnityEngine;

public class AAStoreInterfaceScript : MonoBehaviour
{

	public StoreKitGUIManager StoreKitGUIManager;
	
	public AATestPrintOutScript AATestPrintOutScript;
}
