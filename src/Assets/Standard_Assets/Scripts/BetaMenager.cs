/*
 * Gates a beta build by expiry. When beta is set, it compares today's date with setExpireDate
 * (ddMMyyyy) and loads the betaClosed scene once that date is reached. The result is stored in
 * PlayerPrefs, and a stored Expired value keeps the build closed on every later launch whatever
 * the clock says. Non-beta builds delete the key.
 */
using UnityEngine;

public class BetaMenager : MonoBehaviour {
	
	int setExpireDateFloat;
	int currentDateFloat;
	public string setExpireDate;
	public bool beta;
	
	void Start () {
		if(beta){
			string expirationDate;
			
			expirationDate = PlayerPrefs.GetString("Expiration Date");
			if(expirationDate == "Expired"){
				Application.LoadLevel("betaClosed");
				Debug.Log("turning the clock backwards doesn't work!");
			}else{

				//date right now
				string date;
				date = System.DateTime.Now.ToString("ddMMyyyy");
				Debug.Log("Date is: " + date);
				
				//converting date string to float for comparison
				setExpireDateFloat = int.Parse(ToSortableDate(setExpireDate));
				currentDateFloat = int.Parse (ToSortableDate(date));
				
				if(currentDateFloat >= setExpireDateFloat){
					PlayerPrefs.SetString("Expiration Date", "Expired");
					Application.LoadLevel("betaClosed");
					Debug.Log("trial expired");
				}else{
					PlayerPrefs.SetString("Expiration Date", "Access Granted");
					Debug.Log("App still working");
				}
			}
		}else{
			PlayerPrefs.DeleteKey("Expiration Date");
		}
	}
	
	string ToSortableDate(string ddMMyyyy)
	{
		// Input that is null or not eight characters is returned unchanged.
		if(ddMMyyyy == null || ddMMyyyy.Length != 8)
		{
			return ddMMyyyy;
		}
		return ddMMyyyy.Substring(4, 4) + ddMMyyyy.Substring(2, 2) + ddMMyyyy.Substring(0, 2);
	}
}
