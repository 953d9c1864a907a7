/*
 * Asks the user for text and enables submit only while HasContent(3) holds. On submit, it hands
 * the final text to the caller's callback and then closes.
 */
using System;
using UnityEngine.UI;
using TelreTro;

public class Popup_InputText : GameState
{
    public LocalText messageLabel;
    public Button submitButton;

    InputField inputField;
    Action<string> onSubmit;

    public Popup_InputText Setup(string message, Action<string> onSubmit)
    {
        this.onSubmit = onSubmit;
        
        // A null or empty message leaves the label with its existing text.
        if(!message.IsNullOrEmpty()) {
            messageLabel.SetText(message);
        }

        inputField = GetComponentInChildren<InputField>();
        // The submit button is not reset here, so it keeps its prior interactable state until the
        // first edit.
        inputField.onValueChanged.AddListener( OnInputValueChanged );
        return this;
    }

    public void OnInputValueChanged( string inputText )
    {
        if( inputText.HasContent( 3 ) )
            submitButton.interactable = true;
        else
            submitButton.interactable = false;
    }

    public void OnClickSubmitButton()
    {
        onSubmit( inputField.text );
        Back();
    }
}
