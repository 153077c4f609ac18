/*
 * Holds the state of an email-change form: a new address, its confirmation and a six-character
 * verification code. The expected order is ValidateEmail, then GenerateEmailVerificationCodeAsync
 * to have the API mail a code, then ValidateCodeAsync to submit what the user typed. ValidateEmail
 * records its messages under the "Email" key of ValidationProblemDetails. The three flags tell the
 * form which step it is on. ResetVerification returns to the code step, and ResetAll also clears
 * the addresses.
 */
using rennozo.Models.Helpers;
using rennozo.Models.Requests;
using rennozo.Models.Responses;
using welviTec.Core.Interfaces;
using rennozo.Models.Resources;
using rennozo.Models.Validation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace welviTec.Core.Helpers
{
    public class UserEmailHelper
    {
        /// <summary>
        /// Set true only after the API reports a successful send.
        /// </summary>
        public bool EmailVerificationCodeSent { get; set; }
        /// <summary>
        /// Set by ValidateCodeAsync. It is false while the entered code is incomplete or wrong.
        /// </summary>
        public bool CodeValidated { get; set; }
        public bool CodeIncorrect { get; set; }
        public AppValidationProblemDetails ValidationProblemDetails { get; set; }
        public string Email { get; set; } = string.Empty;
        public string ConfirmEmail { get; set; } = string.Empty;
        public string FullInputCode { get; set; } = string.Empty;
        /// <summary>
        /// Its length, 6, is the code length ValidateCodeAsync requires before calling the API.
        /// </summary>
        public string[] FullInputCodeArr { get; set; } = new string[6];
        public string EmailVerificationCode { get; set; } = string.Empty;

        private ApiResponse _apiResponse { get; set; } = new ApiResponse();
        private IAPIService _apiService { get; set; }
        public UserEmailHelper(IAPIService apiService)
        {
            _apiService = apiService;
        }
        /// <summary>
        /// Returns false without recording any message when either address is shorter than 5
        /// characters, so a half-typed "a@b" leaves existing errors as they were. Otherwise it
        /// gathers every applicable message at once.
        /// </summary>
        public bool ValidateEmail(string existingEmail)
        {
            if(Email.Length < 5 || ConfirmEmail.Length < 5)
            {
                return false;
            }

            List<string> validationMessages = new List<string>();

            if (Email.Length >= 5 && !RegexUtilities.IsValidEmail(Email))
            {
                validationMessages.Add(UIResources.ValidationMessageEmailInvalid);
            }

            if (ConfirmEmail.Length >= 5 && !RegexUtilities.IsValidEmail(ConfirmEmail))
            {
                validationMessages.Add(UIResources.ValidationMessageConfirmationEmailInvalid);
            }

            if (!string.IsNullOrEmpty(existingEmail) && Email.ToLower() == existingEmail.ToLower())
            {
                validationMessages.Add(UIResources.ValidationMessageEmailAlreadyUsed);
            }

            // A mismatch is reported only when both addresses are well formed, so an invalid
            // address does not also produce a "do not match" message.
            if (RegexUtilities.IsValidEmail(Email) && RegexUtilities.IsValidEmail(ConfirmEmail) && Email.ToLower() != ConfirmEmail.ToLower())
            {
                validationMessages.Add(UIResources.ValidationMessageEmailsDoNotMatch);
            }

            if (validationMessages.Count > 0)
            {
                if(ValidationProblemDetails == null)
                    ValidationProblemDetails = new AppValidationProblemDetails();
                // Any earlier "Email" entry is removed first, so the Add below never meets an
                // existing key and the messages replace the old ones.
                if(ValidationProblemDetails?.Errors?.Where(w => w.Key == "Email")?.Count() > 0)
                    ValidationProblemDetails.Errors.Remove("Email");
                ValidationProblemDetails.Errors.Add("Email", validationMessages.ToArray());
                return false;
            }
            else
            {
                // On success only the stale "Email" entry is cleared; errors under other keys
                // stay.
                if (ValidationProblemDetails?.Errors?.Where(w => w.Key == "Email")?.Count() > 0)
                    ValidationProblemDetails.Errors.Remove("Email");
            }

            // The addresses are stored lowercased, so the later API requests send the lowercase
            // form.
            Email = Email.ToLower();
            ConfirmEmail = ConfirmEmail.ToLower();
            return true;
        }

        /// <summary>
        /// An empty or all-blank input returns false and leaves the flags alone. A code of exactly
        /// 6 characters goes to the API, and success sets CodeValidated. A failed or null response
        /// sets CodeIncorrect. Any other length, e.g. "12345", returns false with no API call and
        /// leaves CodeIncorrect unchanged.
        /// </summary>
        public async Task<bool> ValidateCodeAsync()
        {
            FullInputCode = FullInputCode.Trim();
            if (string.IsNullOrEmpty(FullInputCode))
                return false;

            // The service keeps the code it mailed and checks the whole code entered
            if (FullInputCode.Length == FullInputCodeArr.Length && (await _apiService.ValidateEmailAddress(new ValidateEmailAddressRequest() { Email = Email, VerificationCode = FullInputCode }))?.Success == true)
            {
                CodeValidated = true;
                CodeIncorrect = false;
            }
            else if (FullInputCode.Length == FullInputCodeArr.Length)
            {
                CodeIncorrect = true;
                CodeValidated = false;
            }
            else
            {
                CodeValidated = false;
            }

            return CodeValidated;
        }

        /// <summary>
        /// Calls the same endpoint as ValidateCodeAsync, but with SendVerificationCode set and no
        /// code.
        /// </summary>
        public async Task<ApiResponse> GenerateEmailVerificationCodeAsync()
        {
            ValidateEmailAddressRequest validateEmailAddressRequest = new ValidateEmailAddressRequest()
            {
                Email = Email,
                SendVerificationCode = true
            };

            _apiResponse = await _apiService.ValidateEmailAddress(validateEmailAddressRequest);
            // A null response is turned into an error response, so callers always receive an
            // object.
            if (_apiResponse == null)
            {
                _apiResponse = new ApiResponse()
                {
                    Error = true,
                    Message = UIResources.ErrorOccurredMessage,
                };
            }
            else if (_apiResponse.Success)
            {
                _apiResponse.Message = UIResources.EmailConfirmationCodeSent;
                EmailVerificationCodeSent = true;
                CodeIncorrect = false;
                CodeValidated = false;
            }

            return _apiResponse;
        }

        /// <summary>
        /// Does not clear FullInputCode, the addresses or ValidationProblemDetails.
        /// </summary>
        public void ResetVerification()
        {
            EmailVerificationCode = "";
            FullInputCodeArr = new string[6];
            EmailVerificationCodeSent = false;
            CodeIncorrect = false;
            CodeValidated = false;
        }

        public void ResetAll()
        {
            ResetVerification();
            Email = string.Empty;
            ConfirmEmail = string.Empty;
        }

    }
}
