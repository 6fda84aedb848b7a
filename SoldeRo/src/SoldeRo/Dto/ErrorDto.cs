using System;
using System.Net;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace SoldeRo.Dto
{
  /// <summary>
  /// Each error value can arrive under either of two keys. Every Effective property prefers the
  /// status, code or message member and falls back to the other spelling.
  /// </summary>
  [DataContract]
  internal partial class ErrorDto
  {
    /// <summary>
    /// Gets or sets the error.
    /// </summary>
    [DataMember(Name = "error")]
    public string Error { get; set; }

    /// <summary>
    /// Gets or sets the error description.
    /// </summary>
    [DataMember(Name = "error_description")]
    public string ErrorDescription { get; set; }

    /// <summary>
    /// Gets or sets the status code.
    /// </summary>
    [DataMember(Name = "status")]
    public HttpStatusCode StatusCodeC { get; set; }

    /// <summary>
    /// Tpm status code returned as status but actually named "StatusCode"
    /// </summary>
    [DataMember(Name = "StatusCode", IsRequired = false, EmitDefaultValue = false)]
    public HttpStatusCode StatusCodeF { get; set; }

    /// <summary>
    /// Gets or sets the status code.
    /// </summary>
    public HttpStatusCode EffectiveStatusCode
    {
      // Zero means status was absent, since HttpStatusCode defines no zero value. The setter
      // writes only StatusCodeC, so setting zero makes StatusCodeF show through again.
      get => StatusCodeC != 0 ? StatusCodeC : StatusCodeF;
      set => StatusCodeC = value;
    }

    /// <summary>
    /// Gets or sets the error code.
    /// </summary>
    [DataMember(Name = "code")]
    public string ErrorCodeC { get; set; }

    [DataMember(Name = "Code", IsRequired = false, EmitDefaultValue = false)]
    public string ErrorCodeF { get; set; }

    /// <summary>
    /// Correct format for Error Code
    /// </summary>
    public string EffectiveErrorCode
    {
      get => !string.IsNullOrEmpty(ErrorCodeC) ? ErrorCodeC : ErrorCodeF;
      set => ErrorCodeC = value;
    }

    /// <summary>
    /// Gets or sets the error message.
    /// </summary>
    [DataMember(Name = "message")]
    public string ErrorMessageC { get; set; }

    /// <summary>
    /// Normal format of these errors are "Message", while the Tpm returns "message"
    /// </summary>
    [DataMember(Name = "Message", IsRequired = false, EmitDefaultValue = false)]
    public string ErrorMessageF { get; set; }

    /// <summary>
    /// Correct format for Error Message.
    /// </summary>
    public string EffectiveErrorMessage
    {
      get => !string.IsNullOrEmpty(ErrorMessageC) ? ErrorMessageC : ErrorMessageF;
      set => ErrorMessageC = value;
    }

    /// <summary>
    /// Example: "  invalid key " becomes "Invalid key" plus the fixed suffix. Text already ending
    /// in . ! ? or ; gets no suffix, and a null, empty or whitespace-only message gives an empty
    /// string.
    /// </summary>
    public string FormatMessage()
    {
      char endChar;
      string msg;

      if (string.IsNullOrEmpty(EffectiveErrorMessage)) return string.Empty;

      char[] chars = EffectiveErrorMessage.Trim().ToCharArray();

      if (chars.Length == 0) return string.Empty;

      endChar = chars[chars.Length - 1];
      chars[0] = char.ToUpper(chars[0]);

      msg = new string(chars);

      if (endChar != '.' && endChar != '!' && endChar != '?' && endChar != ';')
        msg += Strings.byy(11311);

      return msg;
    }

    public bool HasNoErrorDetails()
    {
      return EffectiveStatusCode == 0 && string.IsNullOrEmpty(EffectiveErrorCode) && string.IsNullOrEmpty(EffectiveErrorMessage) && string.IsNullOrEmpty(EffectiveErrorCode) && string.IsNullOrEmpty(ErrorDescription);
    }
  }
}
