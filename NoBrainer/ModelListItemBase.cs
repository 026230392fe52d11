/*
 * Empty model base that marks the list item types BindView binds as collections.
 */
namespace WeldeVik.NoBrainer
{
    public class ModelListItemBase : ModelBase
    {
        
    }

}
