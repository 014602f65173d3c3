/*
 * Checks that registering with the evaluation service is refused and leaves nothing activated, and
 * that a key check against an empty store fails while decrypting.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using Seldevik.LicensingService.SoftLock;
using Xunit;

namespace Babel.Tests.Licensing
{
    public class LicensingTests
    {
        [Fact]
        public void ValidatorForService_IsRefusedByTheEvaluationService()
        {
            // The ticket's constructor reads the hardware id through WMI, which Mono lacks.
            var ticket = (ValidationTicket)FormatterServices.GetUninitializedObject(typeof(ValidationTicket));
            ticket.FirstName = "A";
            ticket.LastName = "B";
            ticket.Email = "a@b.example";
            ticket.MachineCode = "CPU";
            var validator = new ValidatorForService(ticket);

            // Regist reports Failed, and IsActivated stays false afterwards.
            Assert.Equal(ValidationResult.Failed, validator.Regist());
            Assert.False(validator.IsActivated());
        }

        [Fact]
        public void SavedKey_IsRefusedWhenTheStoreHoldsNone()
        {
            // The check is private and static, so it is reached through reflection and invoked
            // with no target and no arguments.
            MethodInfo isValid = typeof(LicenseGate).GetMethod("IsValidationKeyValid", BindingFlags.NonPublic | BindingFlags.Static);

            // A fresh store holds no key, and nothing decrypts from it.
            var ex = Assert.Throws<TargetInvocationException>(() => isValid.Invoke(null, null));
            Assert.IsAssignableFrom<System.Security.Cryptography.CryptographicException>(ex.InnerException);
        }
    }
}
