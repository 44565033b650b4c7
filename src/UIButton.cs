/// <summary>
/// Handlers take no arguments, so any context a handler needs must be captured when the handler is
/// created.
/// </summary>
public delegate void UIButtonResponse();
