using UnityEngine;

public class SendMail : MonoBehaviour {

	public string email = "support@studio.example";
	public string subject = "件名を入力してください";
	public string body = "内容を入力してください";

	public void sendMail(){
		// Subject and body are URL-escaped so spaces and non-ASCII text survive inside the mailto
		// link.
		string escapedBody = WWW.EscapeURL (body);
		string escapedSubject = WWW.EscapeURL (subject);
		Application.OpenURL ("mailto:" + email + "?subject=" + escapedSubject + "&body=" + escapedBody);
	}
}
