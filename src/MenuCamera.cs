/*
 * Sits on the menu camera and keeps exactly one camera enabled: SwitchCamera disables the one in
 * use and enables the given one, or the menu camera when given null.
 */
using UnityEngine;

public class MenuCamera : MonoBehaviour
{
    public static MenuCamera Instance;

    private Camera _menuCamera;
    private Camera _currentCamera;

    private void Awake()
    {
        Instance = this;
        _menuCamera = GetComponent<Camera>();
        _currentCamera = _menuCamera;
    }

    public void SwitchCamera(Camera c)
    {
        _currentCamera.enabled = false;
        _currentCamera = c != null ? c : _menuCamera;
        _currentCamera.enabled = true;
    }
}
