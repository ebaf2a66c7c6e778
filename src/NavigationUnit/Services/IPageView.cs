/*
 * Empty marker interface, implemented by UserControlBase to tag page views.
 */
namespace JalvoZo.Base.NavigationUnit.Services;

public interface IPageView
{
    
}
