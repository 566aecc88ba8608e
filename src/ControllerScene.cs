using System;
using UnityEngine;

/// <summary>
/// Serializable so that arrays of it, such as ControlMenu.controllers, show and save in the
/// Inspector.
/// </summary>
[Serializable]
public class ControllerScene
{
    /// The menu label.
    public string label = null;
    /// The name of the scene that uses the controller.
    public string controlScene = null;
}
