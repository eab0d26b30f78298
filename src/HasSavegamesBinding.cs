/*
 * Base for bindings that map a sequence of levels to whether any savegames exist.
 */
using TordeRel;
using System.Collections.Generic;

public abstract class HasSavegamesBinding : BindingToBinding<IEnumerable<Level>, bool>
{
}
