using UnityEngine;

namespace Host
{
    public static partial class BaseScene
    {
        /// <summary>The base camera: it pans on swipes (UICamera) and bursts particles where the map is touched.</summary>
        static partial void BuildWorld()
        {
            GameObject cam = Host.Build.Root("Main Camera");
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0f, 0f, -10f);
            cam.AddComponent<Camera>();
            UICamera uiCamera = cam.AddComponent<UICamera>();
            uiCamera.particleTrans = Host.Build.Part<ParticleSystem>(cam.transform, "particleTrans").transform;
            cam.SetActive(true);
        }
    }
}
