/*
 * Keeps one MessageHandler alive across scene loads and exposes it through the static instance. It
 * offers calls to show or hide numbered messages. In the shown code, Show7_1_1, Show8_10 and
 * Show8_11 only set showing to true, and the other methods have empty bodies, so nothing here
 * clears showing.
 */
using UnityEngine;

public class MessageHandler : MonoBehaviour
{
	public enum Message
	{
		m_7_1_1,
		m_8_10,
		m_8_11,
		m_7_2_19,
		m_7_2_20
	}
	string actionStr = string.Empty;
	public GUIStyle gs; 
	float startVolume = 1;
	private string messageString;
	
	public bool showing = false;
	public Texture2D tex;
	
	public static Message message;
	
	public static MessageHandler instance = null; //Static instance of MessageHandler which allows it to be accessed by any other script.
	void Awake()
	{
		// DontDestroyOnLoad keeps this object when scenes change. Awake and Start both assign
		// instance, so the most recently started handler is the one others reach.
		DontDestroyOnLoad(this);
		instance = this;
		gs = new GUIStyle();
	}
	
	void Start()
	{	
		instance = this;
	}
	
	public void Show7_1_1()
	{
			showing = true;
	}
	
	public void Show8_10(int blocks)
	{

			showing = true;

	}
	
	public void Show8_11()
	{
		
			showing = true;
		
	}	
	
	public void Show7_2_19()
	{

	}
	
	public void Show7_2_20()
	{

	}
	
	public void GotoDataManagement()
	{
	}
	
	void OnGUI()
	{
	}
	
	public void Update()
	{
	}
	
	public void CheckForNunchuck()
	{
		
	}
	
	public void Hide()
	{
		
	}
}
