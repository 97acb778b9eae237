using System;

/// From AOT template:
/// Attribute that is required for methods that a native callback
/// to the Unity runtime.   When used this will decorate methods
/// in a way to work with IL2CPP code generation.
public sealed class MonoPInvokeCallbackAttribute : Attribute {
  /// <summary>
  /// The Type argument is accepted but never stored; the attribute holds no data.
  /// </summary>
  public MonoPInvokeCallbackAttribute(Type type) {}
}
