/*
 * Gives each subclass one static Instance, found by a scene search or set in Awake; later
 * duplicate components destroy themselves.
 */
using UnityEngine;

public abstract class BP_Singleton<T> : MonoBehaviour
  where T : BP_Singleton<T>
{
  private static T _instance;

  public static T Instance
  {
    get
    {
      if (_instance == null)
        _instance = (T) FindObjectOfType(typeof (T));
      return _instance;
    }
  }

  protected void Awake()
  {
    if (_instance == null)
      _instance = this as T;
    else if (_instance != this)
      Destroy(this);
  }
}
