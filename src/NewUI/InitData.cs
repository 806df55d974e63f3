/*
 * Deserializes the assigned data set when this object awakes.
 */
namespace NewUI
{
    using UnityEngine;

    public class InitData : MonoBehaviour
    {
        public SerializableSet data;

        private void Awake()
        {
            Deserializer.Deserialize(data);
        }
    }
}
