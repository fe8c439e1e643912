/*
 * Spins a wheel's rigidbody with Up/Down arrow torque and feeds its spin speed into a material
 * property that displays motion.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    // A component that applies torque
    // to the rigidbody of the wheel in order to
    // simulate movement
    public float acceleration;
    public Renderer motionVectorRenderer;

    Rigidbody m_Rigidbody;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raises the spin limit to 100 rad/s.
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            m_Rigidbody.AddRelativeTorque(-1f * acceleration * Vector3.right, ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(1f * acceleration * Vector3.right, ForceMode.Acceleration);
        }

        // Spin about the x axis is scaled by 1/100 and clamped to ±0.25, so any speed past 25
        // rad/s shows as the limit. For example, -10 rad/s gives 0.1.
        float motionAmount = -m_Rigidbody.angularVelocity.x / 100.0f;

        if (motionVectorRenderer)
        {
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(motionAmount, -0.25f, 0.25f));
        }
    }

    static class Uniforms
    {
        /// <summary>
        /// The property ID is looked up once and reused every frame.
        /// </summary>
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }
}
