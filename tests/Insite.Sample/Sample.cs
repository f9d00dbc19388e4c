/*
 * A small base library: a handler base class and a pipe interface, both generic over parameter and
 * result types and exposing an integer Order, plus concrete cart and product handlers and cart
 * pipes. The tests point the generated project's reference at Insite.Sample.dll.
 */
namespace Insite.Sample
{
    public abstract class HandlerBase<TParameter, TResult>
    {
	    public abstract int Order { get; }
    }

    public interface IPipe<TIn, TOut>
    {
	    int Order { get; }
    }

    public class GetCartParameter
    {
    }

    public class GetCartResult
    {
    }

    public class GetProductParameter
    {
    }

    public class GetProductResult
    {
    }
}

namespace Insite.Sample.Handlers
{
    public class GetCartHandler : HandlerBase<GetCartParameter, GetCartResult>
    {
	    /// <summary>
	    /// The tests' custom handler names this class in DependencyName, and their expected cart
	    /// list no longer shows its 500.
	    /// </summary>
	    public override int Order => 500;
    }

    public class CalculateCartHandler : HandlerBase<GetCartParameter, GetCartResult>
    {
	    public override int Order => 800;
    }

    /// <summary>
    /// Takes product types, so it never appears in the cart lists the tests expect.
    /// </summary>
    public class GetProductHandler : HandlerBase<GetProductParameter, GetProductResult>
    {
	    public override int Order => 100;
    }
}

namespace Insite.Sample.Pipes
{
    public class CreateCartLinesPipe : IPipe<GetCartParameter, GetCartResult>
    {
	    public int Order => 200;
    }

    public class AddPricingPipe : IPipe<GetCartParameter, GetCartResult>
    {
	    public int Order => 300;
    }
}
