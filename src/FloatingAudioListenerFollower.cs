/*
 * Moves this object toward a target after other updates each frame, keeping a fixed offset and
 * matching the target's depth; Start first snaps it onto the target.
 */
using UnityEngine;

public class FloatingAudioListenerFollower : MonoBehaviour
{
    public float interpVelocity;
    public float minDistance;
    public float followDistance;
    public Vector3 offset;
    
    [SerializeField] private GameObject _target;
    public float interpolationFactor = 1f;

    private void Start()
    {
        transform.position = _target.transform.position;
    }

    void LateUpdate()
    {
        if (_target == null)
            return;
 
        Vector3 posNoZ = transform.position - offset;
        // With the z values matched, depth is ignored and the listener keeps offset.z from the target.
        posNoZ.z = _target.transform.position.z;
 
        Vector3 targetDirection = (_target.transform.position - posNoZ);
 
        // Speed scales with distance, so each frame covers about 5 × deltaTime of the gap: 2 units
        // apart at deltaTime 0.02 gives a 0.2 step.
        interpVelocity = targetDirection.magnitude * 5f;
 
        Vector3 endPos = posNoZ + targetDirection.normalized * interpVelocity * Time.deltaTime;
 
        transform.position = Vector3.Lerp(transform.position, endPos + offset, interpolationFactor);
    }
}
