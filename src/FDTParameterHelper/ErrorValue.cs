using System;
using System.Globalization;

namespace JaldeMex.Fdt.ParameterHelper
{
  public class ErrorValue
  {
    private int errorCode;
    private string errorNamespace;
    private string errorText;

    /// <summary>
    /// Constructor from a Specific string
    /// </summary>
    /// <param name="errorValue"></param>
    public ErrorValue(string errorValue)
    {
      // Null input leaves code 0 and namespace and text null.
      if (errorValue == null)
        return;

      // Splits on single spaces, so a doubled or leading space yields an empty token that fails
      // parsing.
      string[] tokens = errorValue.Split(' ');


      // Hex without a "0x" prefix; values above int.MaxValue wrap negative, so "ffffffff" gives
      // -1.
      int code;

      // try to decode code
      if (int.TryParse(tokens[0], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
      {
        this.errorCode = code;

        if (tokens.Length >= 2)
        {
          this.errorNamespace = tokens[1];

          if (tokens.Length >= 3)
          {
            // With three or more tokens the text is the whole input, code and namespace included,
            // so ToString repeats them. With exactly two tokens the text stays null.
            this.errorText = errorValue;  /* the entire original error text */
          }
        }
        else
        {
          this.errorNamespace = "HRESULT";
        }
      }
      else
      {
        this.errorCode = -1;
        this.errorNamespace = "InternalErrorStringCode";
        this.errorText = "Fatal: Bad formed error string";
      }

    }

    /// <summary>
    /// Constructor from code, namespace, text
    /// </summary>
    /// <param name="errorCode"></param>
    /// <param name="errorNamespace"></param>    
    public ErrorValue(int errorCode, string errorNamespace, string errorText)
    {
      this.errorCode = errorCode;
      this.errorNamespace = errorNamespace;
      this.errorText = errorText;
    }


    /// <summary>
    /// Constructor for FdtParameterHelperErrorCodes
    /// </summary>
    public ErrorValue(FdtParameterHelperErrorCode errorCodeEnum)
    {
      this.errorCode = (int)errorCodeEnum;
      this.errorNamespace = "FdtParameterHelperErrorCode";
      this.errorText = errorCodeEnum.ToString();
    }

    public int ErrorCode
    {
      get
      {
        return (this.errorCode);
      }
    }
    public string ErrorNamespace
    {
      get
      {
        return (this.errorNamespace);
      }
    }
    public string ErrorText
    {
      get
      {
        return (this.errorText);
      }
    }

    /// <summary>
    /// Convert an Error value into a string compatible with the enumererable interface etc.
    /// </summary>
    /// <param name="errorValue">The errorValue object being represented (null gives null)</param>
    /// <returns></returns>
    public static string SpecificString(ErrorValue errorValue)
    {
      string result = null;
      if (errorValue != null)
      {
        result = errorValue.ToString();
      }
      return result;
    }
    public override string ToString()
    {
      // x8 prints negative codes as two's complement, so -1 gives "ffffffff", which the string
      // constructor reads back as -1.
      return (string.Format(CultureInfo.InvariantCulture, "{0:x8} {1} {2}", errorCode, errorNamespace, errorText));
    }

  }


}
