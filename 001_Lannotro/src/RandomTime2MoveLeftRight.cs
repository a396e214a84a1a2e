/*
 * Drives a back-and-forth drift along _moveUnit in four timed phases: move out a random distance
 * over a random time, wait, move back over the same time, wait again. After the last wait it snaps
 * back to the start and draws new random values. InitInfo draws the distance and times from the
 * serialized min/max ranges and records the start position. Update accumulates time and SimpleMove
 * chooses the phase from the total.
 */
using UnityEngine;

public class RandomTime2MoveLeftRight : MonoBehaviour {
    [SerializeField]
    private Vector3 _moveUnit = Vector3.left;
    [SerializeField]
    private Vector2 m_distance = new Vector2(10,30);
    [SerializeField]
    private Vector2 m_randomMoveTimeRange = new Vector2(15,30);
    [SerializeField]
    private Vector2 m_randomWaitTimeRange = new Vector2(5, 10);
    [SerializeField]
    private Vector2 m_randomWaitRangeTimeEnd = new Vector2(5,10);

    private float _timeCount;
    private float _moveRandowTime;
    private float _randomWaitTime;
    private float _randomWaitTimeEnd;
    private float _dis;

    private Vector3 _orgPos;

    // Use this for initialization
    void Start () 
    {
        InitInfo();
    }

    private void InitInfo()
    {
        _timeCount = 0f;
        _moveRandowTime = Random.Range(m_randomMoveTimeRange.x, m_randomMoveTimeRange.y);
        _randomWaitTime = Random.Range(m_randomWaitTimeRange.x, m_randomWaitTimeRange.y);
        _randomWaitTimeEnd = Random.Range(m_randomWaitRangeTimeEnd.x, m_randomWaitRangeTimeEnd.y);
        _dis = Random.Range(m_distance.x, m_distance.y);

        // Read again on each restart; since the object has just been snapped to the old origin,
        // the origin does not drift.
        _orgPos = transform.localPosition;
    }

    // Update is called once per frame
    void Update () 
    {
        _timeCount += Time.deltaTime;

        SimpleMove();
    }

    void SimpleMove()
    {
        if (_timeCount < _moveRandowTime)
        {
            // A linear move outward; for example, with distance 20 and a move time of 20, the
            // offset after 5 seconds is 5 units.
            transform.localPosition = _orgPos + _moveUnit * _dis * _timeCount / _moveRandowTime;
        }
        else
        {
            float timeTemp = _timeCount - _moveRandowTime;
            
             // Until the first wait is over nothing is written, so the object holds at the far
             // end.
             if (timeTemp > _randomWaitTime)
            {
                float timeTemp2 = timeTemp - _randomWaitTime;

                if (timeTemp2 < _moveRandowTime)
                {
                    // The offset shrinks linearly back to zero over the same move time used going
                    // out.
                    transform.localPosition = _orgPos + _moveUnit * _dis* (1- timeTemp2 / _moveRandowTime);
                }
                else if(timeTemp2 >  _moveRandowTime + _randomWaitTimeEnd)
                {
                    transform.localPosition = _orgPos;
                    InitInfo();
                }
            }
        }
    }
}
