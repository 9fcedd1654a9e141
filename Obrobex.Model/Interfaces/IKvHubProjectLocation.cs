/*
 * Declares one parameterless SetLocation operation for implementers to provide.
 */
namespace Obrobex.Model.Interfaces
{
    public interface IKvHubProjectLocation
    {
        void SetLocation();
    }
}
