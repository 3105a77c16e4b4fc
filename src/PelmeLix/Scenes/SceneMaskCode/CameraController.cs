/*
 * Switches between the scene's main camera and a lazily created orthographic top-down camera, and
 * raycasts screen points through that map camera. Setting IsEditor to true hides the main camera
 * and shows the map camera, and false reverses this. mapCamera is only assigned inside the
 * MapControllerCamera getter, so TerrainPoint needs IsEditor set, or that getter read, beforehand.
 */
using UnityEngine;

namespace PelmeLix
{
    public class CameraController
    {
        Camera mapCamera;

        GameObject mapControllerCamera;

        public GameObject MapControllerCamera
        {
            get
            {
                if (mapControllerCamera == null)
                {
                    // Created once. An orthographic size of 100 shows 200 units vertically, and
                    // the camera sits 75 units up, pitched 90 degrees to look straight down.
                    mapControllerCamera = new GameObject("MapControllerCamera");
                    mapCamera = mapControllerCamera.AddComponent<Camera>();
                    mapCamera.orthographic = true;
                    mapCamera.orthographicSize = 100;
                    mapControllerCamera.transform.position = new Vector3(0, 75, 0);
                    mapControllerCamera.transform.localEulerAngles = new Vector3(90, 0, 0);
                }
                return mapControllerCamera;
            }
        }

        GameObject mainCamera;

        private bool isEditor;
        public bool IsEditor
        {
            get
            {
                return isEditor;
            }
            set
            {
                isEditor = value;
                if (mainCamera == null)
                {
                    // Camera.main only finds enabled cameras tagged MainCamera. Caching it here
                    // keeps the reference after the camera is deactivated below.
                    mainCamera = Camera.main.gameObject;
                }
                if (value)
                {
                    mainCamera.SetActive(false);
                    MapControllerCamera.SetActive(true);
                }
                else
                {
                    mainCamera.SetActive(true);
                    // Setting false before any map camera exists still creates one and then hides
                    // it.
                    MapControllerCamera.SetActive(false);
                }
            }
        }


        public Vector3 TerrainPoint(Vector3 mousePos)
        {
            RaycastHit raycasthit;
            Ray ray = mapCamera.ScreenPointToRay(mousePos);

            if (Physics.Raycast(ray, out raycasthit))
            {
                Debug.Log(raycasthit.point);

            }
            else
            {
                // A miss returns (-1,-1,-1) in place of a hit point.
                raycasthit.point = new Vector3(-1, -1, -1);
            }

            return raycasthit.point;
        }
    }
}
