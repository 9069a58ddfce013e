// Stand-in for the HandyControl package, which is not served here: the result a PasswordBox's
// VerifyFunc returns.
namespace HandyControl.Data;

public class OperationResult
{
    private OperationResult(string message)
    {
        Message = message;
    }

    public string Message { get; }

    public static OperationResult Success(string message) => new(message);
}
