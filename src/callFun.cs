/// <summary>
/// Callback with no arguments and no result; any matching method or lambda fits.
/// </summary>
public delegate void callFun();
