/*
 * Symbols start deactivated. Activating one first deactivates every Meteor-tagged symbol. Hitting
 * the active symbol deactivates it and notifies the SymbolPanel's PanelSymbolController.
 */
using UnityEngine;

public class SymbolController : MonoBehaviour
{
    private bool isDeactivated;
    private PanelSymbolController panelSymbol;

    void Start()
    {
        isDeactivated = true;
        panelSymbol = GameObject.Find("SymbolPanel").GetComponent<PanelSymbolController>();
    }

    public void setIsDeactivated(bool value)
    {
        if(!value)
        {
            foreach(GameObject symbol in GameObject.FindGameObjectsWithTag("Meteor"))
            {
                symbol.GetComponent<SymbolController>().isDeactivated = true;
            }
        }
        isDeactivated = value;
    }

    public void setIsHit(bool value)
    {
        if(value && !isDeactivated)
        {
            setIsDeactivated(true);
            panelSymbol.deactivateSymbol();
        }
    }
}
