using UnityEngine;
using System.Collections;

public class Npc : MonoBehaviour
{
	public string npcName;
	public string whereWereYou;
	public string whoDoYouThinkDidIt;
	public string actingSuspiciously;
	public string greeting;
	public bool isMurderer;
	public float walkSpeed;
	public float chaseSpeed;
	public float catchDistance;
	public float waitTime;
	private NpcState _npcState;
	private Waypoint _waypoint;
	
	public NpcState GetNpcState()
	{
		return _npcState;
	}
	
	public void BeginState(NpcState next)
	{
		_npcState = next;
		if (next == NpcState.Waiting)
		{
			StartCoroutine(WaitAtWaypoint());
		}
	}
	
	IEnumerator WaitAtWaypoint()
	{
		yield return new WaitForSeconds(waitTime);
		// A chase or a talk may have ended the wait; then the waypoint is kept until it is reached again.
		if (GetNpcState() == NpcState.Waiting)
		{
			WaypointCollection.instance.ReleaseWaypoint(_waypoint);
			_waypoint = null;
			BeginState(NpcState.Idle);
		}
	}
	
	void Update()
	{
		if (GetNpcState() == NpcState.Idle)
		{
			if (_waypoint == null)
			{
				_waypoint = WaypointCollection.instance.GetRandomWaypoint(this);
			}
			if (_waypoint != null && MoveTowards(_waypoint.transform.position, walkSpeed, 0.0f))
			{
				BeginState(NpcState.Waiting);
			}
		}
		else if (GetNpcState() == NpcState.ChasingPlayer)
		{
			if (MoveTowards(Player.instance.transform.position, chaseSpeed, catchDistance) && isMurderer)
			{
				Player.instance.Die();
			}
		}
	}
	
	/// <summary>
	/// Walks level toward target, facing it, and stops stopDistance short of it. True once there.
	/// </summary>
	bool MoveTowards(Vector3 target, float speed, float stopDistance)
	{
		Vector3 path = Utility.ConvertTo2DVector(target - transform.position);
		float step = Mathf.Min(speed * Time.deltaTime, path.magnitude - stopDistance);
		if (step > 0.0f)
		{
			transform.rotation = Quaternion.LookRotation(path);
			transform.position += path.normalized * step;
		}
		return path.magnitude - step <= stopDistance;
	}
}
