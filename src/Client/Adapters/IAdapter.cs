/*
 * Generic adapter contracts that build a reference-type result from zero to three inputs; variance
 * lets an adapter returning a derived type or taking a base parameter stand in for a broader one.
 */
namespace Aftermath.Client.Adapters
{
    public interface IAdapter<out TResult> where TResult: class
    {
        TResult Adapt();
    }
    
    public interface IAdapter<out TResult, in TParam> where TResult: class 
    {
        TResult Adapt(TParam param);
    }

    public interface IAdapter<out TResult, in TParam1, in TParam2> where TResult: class 
    {
        TResult Adapt(TParam1 storageData, TParam2 param2);
    }
    
    public interface IAdapter<out TResult, in TParam1, in TParam2, in TParam3> where TResult: class 
    {
        TResult Adapt(TParam1 param, TParam2 param2, TParam3 param3);
    }

}
