/*
 * Exposes the error status, code and message by preferring one backing member and falling back to
 * another when the first is unset. It also formats the message for display and tests whether any
 * error detail is present. The setters write only the preferred members, so the fallback values
 * stay as they were.
 */
using System.Net;
using System.Runtime.Serialization;

namespace SoldeRo.Dto
{
    partial class ErrorDto
    {
        public HttpStatusCode StatusCode
        {
            get
            {
                // A zero status counts as unset, so StatusCodeF is returned. For example,
                // StatusCodeC = 0 and StatusCodeF = 404 give 404.
                if (StatusCodeC == 0)
                    return StatusCodeF;
                else
                    return StatusCodeC;
            }

            set
            {
                StatusCodeC = value;
            }
        }

        public string ErrorCode
        {
            get
            {
                // A null or empty ErrorCodeC falls back to ErrorCodeF. ErrorMessage below follows
                // the same rule.
                if (string.IsNullOrEmpty(ErrorCodeC))
                    return ErrorCodeF;
                else
                    return ErrorCodeC;
            }

            set
            {
                ErrorCodeC = value;
            }
        }

        public string ErrorMessage
        {
            get
            {
                if (string.IsNullOrEmpty(ErrorMessageC))
                    return ErrorMessageF;
                else
                    return ErrorMessageC;
            }

            set
            {
                ErrorMessageC = value;
            }
        }

        public string FormattedMessage()
        {
            // A null or whitespace-only message returns an empty string. This also guarantees that
            // chars has at least one element after Trim.
            if (string.IsNullOrWhiteSpace(ErrorMessage))
            {
                return string.Empty;
            }

            char[] chars = ErrorMessage.Trim().ToCharArray();
            chars[0] = char.ToUpper(chars[0]);
            char chLast = chars[chars.Length - 1];
            string output = new string(chars);     
            // A period is appended unless the text already ends in . ; ! or ?. For example, "  key
            // expired " becomes "Key expired.".
            switch (chLast)
            {       
                case '.':
                case ';':
                case '!':
                case '?':
                    break;
                default:
                    output += '.';
                    break;
            }
            return output;
        }

        public bool IsEmpty()
        {
            // True only when the combined status is zero and the code, message and description are
            // all null or empty.
            return (StatusCode == 0 &&
                string.IsNullOrEmpty(ErrorCode) &&
                string.IsNullOrEmpty(ErrorMessage) &&
                string.IsNullOrEmpty(ErrorCode) &&
                string.IsNullOrEmpty(ErrorDescription));
        }
    }
}
