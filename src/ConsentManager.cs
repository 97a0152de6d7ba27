using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the player's answers, which the game records with SetConsent. Created lazily on first
/// access, as PMResourcesManager is.
/// </summary>
public class ConsentManager : MonoBehaviour
{
	/// <summary>
	/// Raised by every answer once each type has one.
	/// </summary>
	public event Action ConsentsReadyEvent;

	private static ConsentManager instance;

	private Dictionary<ConsentType, bool> consents = new Dictionary<ConsentType, bool>();

	public static ConsentManager Instance {
		get {
			if (instance == null) {
				instance = new GameObject("ConsentManager").AddComponent<ConsentManager>();
			}
			return instance;
		}
	}

	public bool ConsentsReady {
		get { return consents.Count == Enum.GetValues(typeof(ConsentType)).Length; }
	}

	/// <summary>
	/// False until the player has said yes.
	/// </summary>
	public bool HasConsent(ConsentType type)
	{
		bool consent;
		return consents.TryGetValue(type, out consent) && consent;
	}

	public void SetConsent(ConsentType type, bool consent)
	{
		consents[type] = consent;
		if (ConsentsReady && ConsentsReadyEvent != null) {
			ConsentsReadyEvent();
		}
	}
}
