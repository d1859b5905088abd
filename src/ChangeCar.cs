using UnityEngine;

public class ChangeCar : BP_Singleton<ChangeCar>
{
    /// <summary>
    /// The player cars "01" to "07", in order.
    /// </summary>
    public GameObject[] Cars;

    /// <summary>
    /// Only the car saved under "SelectedCar" stays active, so the camera and the road follow it.
    /// An unknown key leaves the cars as the scene has them.
    /// </summary>
    new void Awake()
    {
        base.Awake();
        string selected = PlayerPrefs.GetString("SelectedCar", "01");
        for (int i = 0; i < Cars.Length; i++)
        {
            if (selected == (i + 1).ToString("00"))
            {
                foreach (var Car in Cars)
                {
                    Car.SetActive(Car == Cars[i]);
                }
            }
        }
    }
}
