/*
 * Keeps one talking NPC: StartDialogueWithNpc puts it in TalkingToPlayer and greets, keys 1–3 then
 * say its answers, and Esc clears the text, sets it Idle and calls Player.instance.EndTalking.
 */
using UnityEngine;

public class DialogueSystem : MonoBehaviour
{
	public static DialogueSystem instance;
	
	private Npc _npc;
	
	void Awake()
	{
		instance = this;
	}
	
	public void StartDialogueWithNpc(Npc npc)
	{
		_npc = npc;
		npc.BeginState(NpcState.TalkingToPlayer);
		Say(npc.greeting);
	}
	
	void Update()
	{
		if (_npc == null)
		{
			return;
		}
		// Only the first matching key acts in a frame, checked in the order 1, 2, 3, Esc.
		if (Input.GetKeyDown(KeyCode.Alpha1))
		{
			Say(_npc.whereWereYou);
		}
		else if (Input.GetKeyDown(KeyCode.Alpha2))
		{
			Say(_npc.whoDoYouThinkDidIt);
		}
		else if (Input.GetKeyDown(KeyCode.Alpha3))
		{
			Say(_npc.actingSuspiciously);
		}
		else if (Input.GetKeyDown(KeyCode.Escape))
		{
			guiText.text = string.Empty;
			_npc.BeginState(NpcState.Idle);
			_npc = null;
			Player.instance.EndTalking();
		}
	}
	
	void Say(string line)
	{
		guiText.text = _npc.npcName + ": " + line + "\n1: Where were you?\n2: Who do you think did it?\n3: Who acted suspiciously?\nEsc: goodbye";
		_npc.GetComponent<SpeechSource>().SpeakText(line);
	}
}
