/// <summary>
/// Callback taking one string and returning nothing; each caller decides what the string means.
/// </summary>
public delegate void callFunWithParam(string str);
