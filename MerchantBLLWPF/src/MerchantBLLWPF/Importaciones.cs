// The namespaces and types that mdlElektra and mdlLinio import but use nothing from. They exist only so that
// those using directives resolve; nothing is declared behind them.
namespace EN
{
}

namespace BLL
{
}

namespace MerchantBLLWPF.Master
{
}

namespace MerchantBLLWPF
{
    public static class wsMultivende
    {
    }

    public static class clsZenrorioControllers
    {
    }

    public static class wsExterno
    {
    }
}

namespace MerchantBLLWPF.Modelos
{
    public static class mdlTransaccionesSistema
    {
    }

    public static class clsLinioPickit
    {
    }
}
