/*
 * Composes an email from recipient and copy arrays, a subject and a body.
 */
namespace BelvoVio.Features.Email
{
    public interface IEmailComposer
    {
        void Compose(string[] to, string[] cc, string subject, string body);
    }
}
