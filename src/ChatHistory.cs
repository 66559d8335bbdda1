/// <summary>
/// One line of the chat history: who said it ("me" or "other") and the text.
/// </summary>
public class ChatHistory
{
    public string state;
    public string message;

    public ChatHistory(string state, string message)
    {
        this.state = state;
        this.message = message;
    }
}
