/*
 * A singleton canvas that looks up the UIMessageBox among its children and exposes it through a
 * read-only property.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;


public class GlobalCanvasSingleton : Singleton<GlobalCanvasSingleton> {

	private UIMessageBox m_uiMessageBox;

	public UIMessageBox UIMessageBox { get { return m_uiMessageBox; } }

	protected override void Awake() {
		m_uiMessageBox = GetComponentInChildren<UIMessageBox>();
		base.Awake();
	}
}
