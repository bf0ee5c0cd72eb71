<?xml version="1.0" encoding="UTF-8"?>
<!-- Cadena original de un CFD versión 2.2: "||",
     los valores en orden separados por "|" (espacios normalizados; los atributos opcionales
     sólo si están) y "||". -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:cfdi="http://www.sat.gob.mx/cfd/2">
  <xsl:output method="text" encoding="UTF-8"/>
  <xsl:strip-space elements="*"/>

  <xsl:template name="R"><xsl:param name="v"/>|<xsl:value-of select="normalize-space($v)"/></xsl:template>
  <xsl:template name="O"><xsl:param name="v"/><xsl:if test="$v">|<xsl:value-of select="normalize-space($v)"/></xsl:if></xsl:template>

  <xsl:template match="/">|<xsl:for-each select="cfdi:Comprobante">
      <xsl:call-template name="R"><xsl:with-param name="v" select="@version"/></xsl:call-template>
      <xsl:call-template name="O"><xsl:with-param name="v" select="@serie"/></xsl:call-template>
      <xsl:call-template name="R"><xsl:with-param name="v" select="@folio"/></xsl:call-template>
      <xsl:call-template name="R"><xsl:with-param name="v" select="@fecha"/></xsl:call-template>
      <xsl:call-template name="R"><xsl:with-param name="v" select="@noAprobacion"/></xsl:call-template>
      <xsl:call-template name="R"><xsl:with-param name="v" select="@anoAprobacion"/></xsl:call-template>
      <xsl:call-template name="R"><xsl:with-param name="v" select="@tipoDeComprobante"/></xsl:call-template>
      <xsl:call-template name="R"><xsl:with-param name="v" select="@formaDePago"/></xsl:call-template>
      <xsl:call-template name="O"><xsl:with-param name="v" select="@condicionesDePago"/></xsl:call-template>
      <xsl:call-template name="R"><xsl:with-param name="v" select="@subTotal"/></xsl:call-template>
      <xsl:call-template name="O"><xsl:with-param name="v" select="@descuento"/></xsl:call-template>
      <xsl:call-template name="O"><xsl:with-param name="v" select="@TipoCambio"/></xsl:call-template>
      <xsl:call-template name="O"><xsl:with-param name="v" select="@Moneda"/></xsl:call-template>
      <xsl:call-template name="R"><xsl:with-param name="v" select="@total"/></xsl:call-template>
      <xsl:call-template name="R"><xsl:with-param name="v" select="@metodoDePago"/></xsl:call-template>
      <xsl:call-template name="R"><xsl:with-param name="v" select="@LugarExpedicion"/></xsl:call-template>
      <xsl:call-template name="O"><xsl:with-param name="v" select="@NumCtaPago"/></xsl:call-template>
      <xsl:call-template name="O"><xsl:with-param name="v" select="@FolioFiscalOrig"/></xsl:call-template>
      <xsl:call-template name="O"><xsl:with-param name="v" select="@SerieFolioFiscalOrig"/></xsl:call-template>
      <xsl:call-template name="O"><xsl:with-param name="v" select="@FechaFolioFiscalOrig"/></xsl:call-template>
      <xsl:call-template name="O"><xsl:with-param name="v" select="@MontoFolioFiscalOrig"/></xsl:call-template>
      <xsl:for-each select="cfdi:Emisor">
        <xsl:call-template name="R"><xsl:with-param name="v" select="@rfc"/></xsl:call-template>
        <xsl:call-template name="O"><xsl:with-param name="v" select="@nombre"/></xsl:call-template>
        <xsl:for-each select="cfdi:DomicilioFiscal | cfdi:ExpedidoEn"><xsl:call-template name="domicilio"/></xsl:for-each>
        <xsl:for-each select="cfdi:RegimenFiscal">
          <xsl:call-template name="R"><xsl:with-param name="v" select="@Regimen"/></xsl:call-template>
        </xsl:for-each>
      </xsl:for-each>
      <xsl:for-each select="cfdi:Receptor">
        <xsl:call-template name="R"><xsl:with-param name="v" select="@rfc"/></xsl:call-template>
        <xsl:call-template name="O"><xsl:with-param name="v" select="@nombre"/></xsl:call-template>
        <xsl:for-each select="cfdi:Domicilio"><xsl:call-template name="domicilio"/></xsl:for-each>
      </xsl:for-each>
      <xsl:for-each select="cfdi:Conceptos/cfdi:Concepto">
        <xsl:call-template name="R"><xsl:with-param name="v" select="@cantidad"/></xsl:call-template>
        <xsl:call-template name="R"><xsl:with-param name="v" select="@unidad"/></xsl:call-template>
        <xsl:call-template name="O"><xsl:with-param name="v" select="@noIdentificacion"/></xsl:call-template>
        <xsl:call-template name="R"><xsl:with-param name="v" select="@descripcion"/></xsl:call-template>
        <xsl:call-template name="R"><xsl:with-param name="v" select="@valorUnitario"/></xsl:call-template>
        <xsl:call-template name="R"><xsl:with-param name="v" select="@importe"/></xsl:call-template>
        <xsl:for-each select="cfdi:CuentaPredial">
          <xsl:call-template name="R"><xsl:with-param name="v" select="@numero"/></xsl:call-template>
        </xsl:for-each>
      </xsl:for-each>
      <xsl:for-each select="cfdi:Impuestos">
        <xsl:for-each select="cfdi:Retenciones/cfdi:Retencion">
          <xsl:call-template name="R"><xsl:with-param name="v" select="@impuesto"/></xsl:call-template>
          <xsl:call-template name="R"><xsl:with-param name="v" select="@importe"/></xsl:call-template>
        </xsl:for-each>
        <xsl:call-template name="O"><xsl:with-param name="v" select="@totalImpuestosRetenidos"/></xsl:call-template>
        <xsl:for-each select="cfdi:Traslados/cfdi:Traslado">
          <xsl:call-template name="R"><xsl:with-param name="v" select="@impuesto"/></xsl:call-template>
          <xsl:call-template name="R"><xsl:with-param name="v" select="@tasa"/></xsl:call-template>
          <xsl:call-template name="R"><xsl:with-param name="v" select="@importe"/></xsl:call-template>
        </xsl:for-each>
        <xsl:call-template name="O"><xsl:with-param name="v" select="@totalImpuestosTrasladados"/></xsl:call-template>
      </xsl:for-each>
    </xsl:for-each>||</xsl:template>

  <!-- Un domicilio: calle, municipio, estado y código postal son requeridos en el fiscal. -->
  <xsl:template name="domicilio">
    <xsl:variable name="fiscal" select="local-name() = 'DomicilioFiscal'"/>
    <xsl:choose>
      <xsl:when test="$fiscal"><xsl:call-template name="R"><xsl:with-param name="v" select="@calle"/></xsl:call-template></xsl:when>
      <xsl:otherwise><xsl:call-template name="O"><xsl:with-param name="v" select="@calle"/></xsl:call-template></xsl:otherwise>
    </xsl:choose>
    <xsl:call-template name="O"><xsl:with-param name="v" select="@noExterior"/></xsl:call-template>
    <xsl:call-template name="O"><xsl:with-param name="v" select="@noInterior"/></xsl:call-template>
    <xsl:call-template name="O"><xsl:with-param name="v" select="@colonia"/></xsl:call-template>
    <xsl:call-template name="O"><xsl:with-param name="v" select="@localidad"/></xsl:call-template>
    <xsl:call-template name="O"><xsl:with-param name="v" select="@referencia"/></xsl:call-template>
    <xsl:choose>
      <xsl:when test="$fiscal">
        <xsl:call-template name="R"><xsl:with-param name="v" select="@municipio"/></xsl:call-template>
        <xsl:call-template name="R"><xsl:with-param name="v" select="@estado"/></xsl:call-template>
        <xsl:call-template name="R"><xsl:with-param name="v" select="@pais"/></xsl:call-template>
        <xsl:call-template name="R"><xsl:with-param name="v" select="@codigoPostal"/></xsl:call-template>
      </xsl:when>
      <xsl:otherwise>
        <xsl:call-template name="O"><xsl:with-param name="v" select="@municipio"/></xsl:call-template>
        <xsl:call-template name="O"><xsl:with-param name="v" select="@estado"/></xsl:call-template>
        <xsl:call-template name="R"><xsl:with-param name="v" select="@pais"/></xsl:call-template>
        <xsl:call-template name="O"><xsl:with-param name="v" select="@codigoPostal"/></xsl:call-template>
      </xsl:otherwise>
    </xsl:choose>
  </xsl:template>
</xsl:stylesheet>
