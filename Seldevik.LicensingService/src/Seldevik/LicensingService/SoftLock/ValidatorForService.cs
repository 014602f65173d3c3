/*
 * Passes a ValidationTicket's fields to the shared Service1Client instance to register, check
 * activation and fetch the validation key, each call keyed by the ticket's MachineCode.
 */
using Seldevik.LicensingService.EvaluationServiceClient;

namespace Seldevik.LicensingService.SoftLock
{
    public class ValidatorForService
    {
        public ValidationTicket Ticket { get; set; }

        public ValidatorForService(ValidationTicket ticket)
        {
            Ticket = ticket;
        }

        public ValidationResult Regist()
        {
            bool isRegisted = Service1Client.Instance.RegistOnly(Ticket.FirstName, Ticket.LastName, Ticket.Email, Ticket.MachineCode);
            // Maps the service's boolean reply onto the two ValidationResult values the window
            // checks.
            return isRegisted ? ValidationResult.Registed : ValidationResult.Failed;
        }

        public bool IsActivated()
        {
            return Service1Client.Instance.IsActivated(Ticket.MachineCode);
        }

        public string GetValidationKey()
        {
            var evaluationInfo = Service1Client.Instance.GetExistInfo(Ticket.MachineCode);
            return evaluationInfo.ValidationKey;
        }
    }
}
