/*
 * Declares a contract with one yes-or-no check, IsDogOpend.
 */
namespace OpenExpressApp.Library.DogSensor
{
    public interface IDogSensor
    {
        bool IsDogOpend();
    }
}
