#if !UNITY_FLASH
using UnityEngine;
 
namespace Assets.Scripts.Items.Effects
{
    public class RotateThisStandalone : MonoBehaviour
    {
        public float rotationSpeedX = 0F;
        public float rotationSpeedY = 0F;
        public float rotationSpeedZ = 0F;
        private Vector3 rotateDelta = Vector3.zero;
        private Quaternion originalRotation;
        private Quaternion originalLocalRotation;


        void Awake()
        {
            originalRotation = transform.rotation;
            originalLocalRotation = transform.localRotation;
        }
        public void Update()
        {
            rotateDelta += new Vector3(rotationSpeedX, rotationSpeedY, rotationSpeedZ) * Time.deltaTime;
            transform.rotation = Quaternion.Euler(originalRotation.eulerAngles + rotateDelta);
        }
    }
}
#endif
