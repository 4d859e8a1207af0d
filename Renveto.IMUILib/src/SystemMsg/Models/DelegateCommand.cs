/*
 * Adapts parameterless execute and canExecute delegates to Prism's DelegateCommand<object> and
 * ignores the command parameter. If no canExecute is given, null is passed to the base.
 */
using System;
using Prism.Commands;

namespace Renveto.IMUILib.SystemMsg.Models
{
    public class DelegateCommand : DelegateCommand<object>
    {


        public DelegateCommand(Action execute, Func<bool> canExecute =  null)
            :base(_=> { execute();} , canExecute!=null? _=>canExecute() : (Func<object, bool>)null)
        {
        }  
    }

}
