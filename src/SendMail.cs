using UnityEngine;

public class SendMail : MonoBehaviour {

	public string email = "support@studio.example";
	public string subject = "件名を入力してください";
	public string body = "内容を入力してください";

	public void sendMail(){
		// Subject and body are URL-escaped so spaces and non-ASCII text survive inside the mailto
		// link; a mailto link reads "+" as itself, so spaces are written as %20.
		string escapedBody = WWW.EscapeURL (body).Replace ("+", "%20");
		string escapedSubject = WWW.EscapeURL (subject).Replace ("+", "%20");
		Application.OpenURL ("mailto:" + email + "?subject=" + escapedSubject + "&body=" + escapedBody);
	}
}
