/*
 * Loads and saves licensing data as byte arrays, with a separate Persist step.
 */
namespace Enterprise.Eka.Interfaces.Licensing
{
    public interface ILicensingDataStorage
    {
        byte[] Load();

        void Save(byte[] data);

        void Persist();
    }
}
