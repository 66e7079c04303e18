/*
 * Forces a weapon into a fixed local position and rotation while the animator's base layer is in
 * the "Shoot" state. Once the layer leaves that state, the weapon returns to the pose captured in
 * Start. The wasSet flag makes the restore run once per exit from Shoot instead of every frame.
 */
using UnityEngine;

public class WeaponPositionCorrector : MonoBehaviour
{
    public Animator animator;
    public Vector3 correctedPosition;
    public Vector3 correctedRotation;

    private Vector3 m_pos;
    private Quaternion m_rot;

    bool wasSet = false;


    // Start is called before the first frame update
    void Start()
    {
        m_pos = transform.localPosition;
        m_rot = transform.localRotation;
    }

    // Update is called once per frame
    void Update()
    {
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Shoot"))
        {
            Debug.Log("@Inside");
            transform.localRotation = Quaternion.Euler(correctedRotation);
            transform.localPosition = correctedPosition;

            // Clearing the flag arms the next restore.
            if (wasSet) wasSet = false;
        }
        else if (!wasSet)
        {
            Debug.Log("reset weapon position and rotation");
            transform.localPosition = m_pos;
            transform.localRotation = m_rot;

            wasSet = true;
        }
    }
}
