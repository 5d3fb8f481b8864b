/*
 * Holds the scene's dialogue heroes and dialogue stacks and looks them up by ID through static
 * methods on the last awakened instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

//Базовая папка со всеми разговорами
public class UOW_MissionDialogueBase : MonoBehaviour {
	public static UOW_MissionDialogueBase instance;
	
	//Папка с слушателями 
	public List<DialogueHero> DialogueHeroes;
	//Общая папка
	public List<DialogueBaseStack> DialogueStack;

	void Awake () {
		instance = this;
	}
	
	public static DialogueBaseStack Get (string id) {
			
		if (instance != null) {
			// Returns the first entry with an exact ID match; with no instance or no match, it
			// logs an error and returns null.
			foreach (var s in instance.DialogueStack.Where(s => s.ID == id)) {
				return s;
			}
		}
		
		Debug.LogError("Can not find dialog stack: " + id);
		
		return null;
	}
	
	public static DialogueHero GetHero (string id)
	{
		if (instance != null) {
			foreach (var s in instance.DialogueHeroes.Where(s => s.ID == id)) {
				return s;
			}
		}
		
		Debug.LogError("Can not find dialog hero: " + id);
		
		return null;
	}
}
