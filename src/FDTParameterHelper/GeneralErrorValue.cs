namespace JaldeMex.Fdt.ParameterHelper
{
  /// <summary>
  /// An error value that represents all the undifferentiated types of error e.g., socket internal error (broken connection ...)
  /// Internal errors that should not arise in production cases or indicate a bad usage of the package e.g., Device instance comes from an other DTM's structure)
  /// </summary>
  public class GeneralErrorValue : ErrorValue
  {
    /// <summary>
    /// Every instance carries the GeneralError code. Only the text differs.
    /// </summary>
    public GeneralErrorValue(string errorText)
      : base((int)FdtParameterHelperErrorCode.GeneralError, "FdtParameterHelperErrorCode", errorText)
    { }
  }
}
