// Stand-in for the client of the evaluation (licence) service, a server that cannot be had here. It always refuses:
// no record exists for any machine, no registration succeeds and nothing is activated.
namespace Seldevik.LicensingService.EvaluationServiceClient
{
    public class Service1Client
    {
        public static Service1Client Instance { get; } = new Service1Client();

        // No evaluation record exists for any machine code.
        public EvaluationInfo GetExistInfo(string machineCode)
        {
            return null;
        }

        // The registration is never accepted.
        public bool RegistOnly(string firstName, string lastName, string email, string machineCode)
        {
            return false;
        }

        // No machine is ever activated.
        public bool IsActivated(string machineCode)
        {
            return false;
        }
    }
}
