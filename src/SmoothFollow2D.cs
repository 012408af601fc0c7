/*
 * Moves the camera toward the Player plus an offset on each physics step and keeps the camera's
 * own z. Whenever the target is gone, it looks up the Player-tagged object again.
 */
using UnityEngine;

public class SmoothFollow2D : MonoBehaviour
{
    public Transform m_Target;
    public float m_DampTime = 10.0f;
    private float margin = 0.1f;
    public float m_XOffset;
    public float m_YOffset;


    void Start()
    {
        if (m_Target == null)
        {
            m_Target = GameObject.FindGameObjectWithTag("Player").transform;
        }
    }

    //相机跟随   设置为 FixedUpdate 
    void FixedUpdate()
    {
        if (m_Target == null)
        {
            m_Target = GameObject.FindGameObjectWithTag("Player")?.transform;
        }
        if (m_Target)
        {

            float _MovePosX = m_Target.position.x + m_XOffset;
            float _MovePosY = m_Target.position.y + m_YOffset;

            // Outside the 0.1 margin, each axis moves a fraction of the gap. Inside FixedUpdate,
            // Time.deltaTime equals the fixed step, so with m_DampTime 10 and a 0.02 s step the
            // fraction is 10 × 0.02 = 0.2, or 20% per step. Within the margin, the axis snaps
            // straight to the target.
            if (Mathf.Abs(transform.position.x - _MovePosX) > margin)
            {
                _MovePosX = Mathf.Lerp(transform.position.x, _MovePosX, m_DampTime * Time.deltaTime);
            }

            if (Mathf.Abs(transform.position.y - _MovePosY) > margin)
            {
                _MovePosY = Mathf.Lerp(transform.position.y, _MovePosY, m_DampTime * Time.deltaTime);
            }
            transform.position = new Vector3(_MovePosX, _MovePosY, transform.position.z);

        }
    }
}
