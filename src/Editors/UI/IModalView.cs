/*
 * Declares two GameObject getters; no implementation or caller of them is shown.
 */
using UnityEngine;


namespace JALNERO.Editors.UI
{
    public interface IModalView
    {
        GameObject getModalGameObject();
        GameObject getMyGameObject();
    }
}
