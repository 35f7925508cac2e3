/*
 * Holds one eagerly created T for each type argument. Reset swaps in a new instance and drops the
 * old state.
 */
using UnityEngine;

public class Singleton<T> where T : class, new() {  
	// インスタンス化  
	private static T m_instance = new T();  
	public static T GetInstance() {
		return m_instance;
	}
	public static T getInstance() { return m_instance; }
	public static T Instance { get { return m_instance; } }

	//インスタンスのクリア
	public static void Reset() {
		m_instance = new T();
	}
}  
