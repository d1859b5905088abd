using UnityEngine;

public abstract class BP_Singleton<T> : MonoBehaviour
  where T : BP_Singleton<T>
{
  private static T _instance;

  public static T Instance
  {
    get
    {
      // The lookup covers access that happens before this object's Awake has run.
      if ((Object) BP_Singleton<T>._instance == (Object) null)
        BP_Singleton<T>._instance = (T) FindObjectOfType(typeof (T));
      return BP_Singleton<T>._instance;
    }
  }

  protected void Awake()
  {
    // A duplicate destroys only its component, not its GameObject.
    if ((Object) BP_Singleton<T>._instance == (Object) null)
      BP_Singleton<T>._instance = (object) this as T;
    else if ((Object) BP_Singleton<T>._instance != (Object) this)
      Destroy((Object) this);
  }
}
