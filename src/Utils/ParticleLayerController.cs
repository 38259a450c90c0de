using UnityEngine;

namespace BelreZa.Utils
{
    /** @ brief Класс управления видимостью системы
     * части путем указания ее слоя.
     */
    public class ParticleLayerController :MonoBehaviour
    {
        /** @brief Имя слоя видимсоти
         */
        public string layerName = "Foreground";

        // Use this for initialization
        void Start()
        {
            // Applied once at start; layerName must match a sorting layer defined in the project.
            particleSystem.renderer.sortingLayerName = layerName;
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
