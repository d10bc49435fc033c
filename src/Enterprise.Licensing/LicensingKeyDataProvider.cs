using Enterprise.Common.Licensing;
using Enterprise.Eka.Interfaces.Licensing;

namespace Enterprise.Licensing
{
    /// <summary>
    /// Класс, предоставляющий доступ к ключу лицензирования для загрузки лицензионной информации из провайдера
    /// лицензионной подсистемы в ядре.
    /// </summary>
    public class LicensingKeyDataProvider : ILicensingKeyDataProvider
    {
        private readonly ILicensingStatusProvider _licensingStatusProvider;

        public LicensingKeyDataProvider(ILicensingStatusProvider licensingStatusProvider)
        {
            _licensingStatusProvider = licensingStatusProvider;
        }

        public string GetLicensingKeySerialNumber()
        {
            // The serial number comes from whatever active key the status provider currently
            // reports.
            return _licensingStatusProvider.GetLicensingStatusInfo().ActiveKey.SerialNumber;
        }
    }
}
