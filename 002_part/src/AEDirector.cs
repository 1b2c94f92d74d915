/// <summary>
/// Enumerates network error kinds, including NoError, and declares two callback signatures: one
/// receiving an error kind, one taking no arguments.
/// </summary>
public enum NetworkError {
NoConnect,
TimeOut,
Maintenance,
InvalidRequest,
Inconsistent,
FailedReceive,
Critical,
NeedVersionUp,
ServerError,
NoNetwork,
BadStatus,
ResponseStatus,
NotFoundServer,
InvalidClock,
LoginAccountStop,
ParseError,
WrongPassword,
ServiceTermination,
ForceReBoot,
NoError
}

public delegate void NwFailedCallback(NetworkError error);
public delegate void NwSuccessCallback();
